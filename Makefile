PORT ?= 8080
FCGI_PORT ?= 9000
RUN := $(CURDIR)/.run
STUBS := $(wildcard stubs/*.cs)

.PHONY: build run test
build: src/Bin/Stubs.dll

src/Bin/Stubs.dll: $(STUBS)
	mkdir -p src/Bin
	mcs -target:library -out:$@ -r:System.Data.dll -r:System.Xml.dll $^

run: build
	mkdir -p $(RUN)/tmp && chmod -R a+rwx $(RUN)
	sed -e 's|@RUN@|$(RUN)|g; s|@SRC@|$(CURDIR)/src|; s|@PORT@|$(PORT)|; s|@FCGI_PORT@|$(FCGI_PORT)|' nginx.conf > $(RUN)/nginx.conf
	trap 'kill $$fcgi $$nginx' EXIT HUP INT TERM; \
	fastcgi-mono-server4 /applications=/:$(CURDIR)/src /socket=tcp:127.0.0.1:$(FCGI_PORT) & fcgi=$$!; \
	nginx -c $(RUN)/nginx.conf -g 'daemon off;' & nginx=$$!; \
	wait

test: build
	dotnet test tests
